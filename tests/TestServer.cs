using System.Net;
using System.Net.Sockets;

/// <summary>The server stand-in's port for this run: one that no program on the machine holds.</summary>
static class TestServer
{
    public static readonly int Port = Free();

    public static int Free()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
