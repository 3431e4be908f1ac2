/*
 * Serves localized strings from a database by caching one resource set per culture name. Each set
 * is filled by a single query the first time its culture is requested.
 */
using System;
using System.Resources;
using System.Globalization;

namespace ResourceReader
{
public class DBResourceManager : ResourceManager
{
    private String ConnectionString;

    public DBResourceManager(string ConnectionString)
    {
        this.ConnectionString = ConnectionString;
        // The lookup below locks on and reads this table, so it must exist before any string is
        // requested.
        this.ResourceSets = new System.Collections.Hashtable();
    }

    protected override System.Resources.ResourceSet InternalGetResourceSet(System.Globalization.CultureInfo culture, bool createIfNotExists, bool tryParents)
    {
        DBResourceSet Set = null;

        // Locking keeps the check and the add together, so concurrent requests for one culture
        // share one set and one query; neither flag changes this path.
        lock (this.ResourceSets)
        {
            if (this.ResourceSets.Contains(culture.Name))
            { // if there is an existing ResourceSet with name Language we use it.
                Set = (DBResourceSet) this.ResourceSets[culture.Name];
            }
            else
            { // otherwise Create a New One!
                Set = new DBResourceSet(this.ConnectionString, culture);
                this.ResourceSets.Add(culture.Name, Set);
            }
        }

        return Set;
    }
}

}
