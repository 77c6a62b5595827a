/*
 * Internal contract that hands out one key as a string.
 */
namespace Alvonia.TortaNiaMobile.Commons.Interfaces
{
    interface IKeyManager
    {
        string GetKey();
    }
}
