/*
 * Platform contract returning bundled public key text for two key sizes.
 */
namespace Alvonia.TortaNiaMobile.DependencyServices
{
    interface IKeyManager
    {
        string Get512Key();
        string Get2048Key();
    }
}
