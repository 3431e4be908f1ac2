/*
 * Declares an empty writer type with only a parameterless constructor.
 */
using System.Resources;

namespace ResourceReader
{
public class DBResourceWriter
{
    public DBResourceWriter()
    {
    }
}
}
