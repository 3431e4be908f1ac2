/*
 * Loads every key and its text for one culture from a Messages table, where each culture name is a
 * column. Each enumeration opens a connection, copies all rows into a hashtable, closes the
 * connection and returns the hashtable's enumerator.
 */
using System;
using System.Data.SqlClient;

namespace ResourceReader
{
public class DBResourceReader : System.Resources.IResourceReader
{
    private string ConnectionString;
    private string Language;

    public DBResourceReader (string ConnectionString, System.Globalization.CultureInfo Culture)
    {
        this.ConnectionString = ConnectionString;
        this.Language = Culture.Name;
    }

    public System.Collections.IDictionaryEnumerator GetEnumerator()
    {
        System.Collections.Hashtable Dictionary = new System.Collections.Hashtable();

        System.Data.SqlClient.SqlConnection SQLConnection = new System.Data.SqlClient.SqlConnection(this.ConnectionString);
        System.Data.SqlClient.SqlCommand SQLCommand = SQLConnection.CreateCommand();

        System.Data.SqlClient.SqlDataReader SQLReader;

        // The invariant culture has an empty name, so it reads the Default column; the field
        // itself is changed, so later calls also use Default.
        if (this.Language == "")
            this.Language = "Default";
         
        // Doubling closing brackets keeps the whole culture name inside one bracketed column name;
        // for example, fr-FR becomes [fr-FR].
        SQLCommand.CommandText = "Select [key], [" + this.Language.Replace("]", "]]") + "] from Messages";
        try
        {
            SQLConnection.Open();
            SQLReader = SQLCommand.ExecuteReader();

            while (SQLReader.Read()) // Construct a dictionary of Key,Value pairs
            {
                // A null cell leaves its key out, so a lookup can fall back to a parent culture; a
                // repeated key makes Add throw.
                if (SQLReader.GetValue(1) != System.DBNull.Value)
                    Dictionary.Add(SQLReader.GetString(0), SQLReader.GetString(1));
            }

            SQLReader.Close();
        }
        catch (System.Data.SqlClient.SqlException Error) when (Error.Number == 207)
        {
            // No column for this culture: the set stays empty and the manager falls back to the parents.
        }
        finally
        {
            // This runs on success and on any exception, so the connection is closed even when an
            // error propagates.
            SQLConnection.Close();
        }

        return Dictionary.GetEnumerator();
    }

    public void Close()
    {
    }

    public void Dispose()
    {
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
}
