/*
 * Declares one query through which an implementing row reports whether it is bold.
 */
using System;

namespace TalriVel.Interfaces
{
    public interface IRowHighlight
    {
        Boolean IsBoldRow();
    }
}
