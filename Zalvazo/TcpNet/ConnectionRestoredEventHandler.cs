/*
 * Callback type that receives the Connection whose link came back.
 */
namespace Zalvazo.TcpNet
{
    public delegate void ConnectionRestoredEventHandler(Connection sender);
}
