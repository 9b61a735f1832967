/*
 * An empty public class with no members or behaviour.
 */
namespace WelriTec
{
    public class AppMainSettings
    {
    }
}
