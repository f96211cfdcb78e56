/*
 * Lets a row object report whether it should be drawn bold.
 */
namespace TalriVel.Interfaces;

public interface IRowHighlight
{
    bool IsBoldRow();
}
