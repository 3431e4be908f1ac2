/*
 * Builds a resource set for one culture whose entries come from a database reader and are read
 * when the set is constructed.
 */
using System;
using System.Resources;
using System.Globalization;

namespace ResourceReader
{


public class DBResourceSet : ResourceSet
{

    public DBResourceSet(string ConnectionString, CultureInfo Culture)
        : base(new DBResourceReader(ConnectionString, Culture))
    {
    }

    public override System.Type GetDefaultReader()
    {
        return typeof(DBResourceReader);
    }
}
}
