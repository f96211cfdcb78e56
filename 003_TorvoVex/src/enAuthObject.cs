/*
 * Authorization object kinds, with aliases sharing values, for example Meeting equals Project (2)
 * and UserRoles equals Organization (5).
 */
namespace TorvoVex;

public enum enAuthObject
{
    All=1,
    Project=2,
    Idea=3,
    Task=4,
    Organization=5,
    Report=6,
    Produkt=7,
    EffectRule=Idea,
    Meeting=Project,
    UserRoles=Organization,
    Action=Task,
    Ideas=Idea,
    Projects=Project,
    Reports=Report
}
