/*
 * An empty class About in the root namespace, with no members.
 */
using System.Web;
using SanDoCarWebInterface.View;

namespace SanDoCarWebInterface
{
    public class About
    {
    }
}
