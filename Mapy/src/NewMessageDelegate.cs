/*
 * Declares a delegate type for handlers that receive one message string.
 */
namespace Mapy
{
    public delegate void NewMessageDelegate(string NewMessage);
}
