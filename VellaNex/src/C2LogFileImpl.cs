/*
 * Declares an empty class that derives from CSingletonT, parameterized with the CSV-managed log
 * file type.
 */
using C2Common.LogFile;
using C2Common.Patterns;

namespace VellaNex
{
    public class C2LogFileImpl : CSingletonT<C2LogFileCSVManaged<CLogEntryDefault>>
    {
    }
}
