/*
 * Tests DBResourceManager against a python3 script that xUnit starts once for the whole test class
 * through IClassFixture. StandIn launches the script, takes the port from its first output line,
 * builds a connection string from it and kills the process on dispose, so every test in the class
 * shares one server.
 */
using System;
using System.Globalization;
using Xunit;

namespace ResourceReader
{
/// <summary>
/// Runs stubs/sqlserver.py, the stand-in for SQL Server, on a free loopback port while the tests run.
/// </summary>
public class StandIn : IDisposable
{
    public string ConnectionString;
    private System.Diagnostics.Process Server;

    public StandIn()
    {
        // The path goes four directories up from the test binary's folder to reach stubs.
        string Stubs = AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/";
        System.Diagnostics.ProcessStartInfo Start = new System.Diagnostics.ProcessStartInfo("python3", "\"" + Stubs + "sqlserver.py\" \"" + Stubs + "Messages.tsv\" 0");
        Start.UseShellExecute = false;
        // Reading the port at the next step needs redirected output, and .NET allows redirection
        // only when UseShellExecute is false.
        Start.RedirectStandardOutput = true;
        Server = System.Diagnostics.Process.Start(Start);
        // ReadLine blocks until the script prints its first line, which is used as the port after
        // the comma.
        ConnectionString = "Server=127.0.0.1," + Server.StandardOutput.ReadLine() + ";User ID=sa;Password=x";
    }

    public void Dispose()
    {
        Server.Kill();
    }
}

public class ResourceReaderTests : IClassFixture<StandIn>
{
    private string ConnectionString;

    public ResourceReaderTests(StandIn Server)
    {
        ConnectionString = Server.ConnectionString;
    }

    [Fact]
    public void ManagerFallsBackThroughParentsToDefault()
    {
        DBResourceManager Manager = new DBResourceManager(ConnectionString);
        CultureInfo FrenchCanada = new CultureInfo("fr-CA");

        // These assertions expect lookups for fr-CA to fall back through parent cultures to the
        // default values. A missing key returns null instead of throwing.
        Assert.Equal("Allô", Manager.GetString("Hello", FrenchCanada));
        Assert.Equal("Au revoir", Manager.GetObject("Bye", FrenchCanada));
        Assert.Equal("Thank you", Manager.GetString("Thanks", FrenchCanada));
        Assert.Equal("Goodbye", Manager.GetString("Bye", new CultureInfo("de")));
        Assert.Null(Manager.GetString("Missing", FrenchCanada));
        // Assert.Same needs the very same cached object back on both calls.
        Assert.Same(Manager.GetResourceSet(FrenchCanada, true, true), Manager.GetResourceSet(FrenchCanada, true, true));
    }

    [Fact]
    public void UnreachableServerThrowsAndCachesNothing()
    {
        DBResourceManager Manager = new DBResourceManager("Server=127.0.0.1,1;User ID=sa;Password=x;Connect Timeout=2");

        Assert.Throws<System.Data.SqlClient.SqlException>(() => Manager.GetString("Hello", new CultureInfo("fr")));
        // The second call must throw again, which shows the failed lookup left no cached result
        // behind.
        Assert.Throws<System.Data.SqlClient.SqlException>(() => Manager.GetString("Hello", new CultureInfo("fr")));
    }
}
}
