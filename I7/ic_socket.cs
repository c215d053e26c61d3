/*
 * Declares class ic_socket with no members, importing only the sockets namespace.
 */
using System.Net.Sockets;

public class	ic_socket
{
}
