/*
 * Callback type that receives the Connection whose link was lost.
 */
namespace Zalvazo.TcpNet
{
    public delegate void ConnectionLostEventHandler(Connection sender);
}
