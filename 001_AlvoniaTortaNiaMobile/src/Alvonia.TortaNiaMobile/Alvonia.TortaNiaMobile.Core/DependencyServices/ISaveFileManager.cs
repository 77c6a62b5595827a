/*
 * Platform contract for creating storage folders, writing bytes to a file and opening a file.
 */
namespace Alvonia.TortaNiaMobile.DependencyServices
{
    public interface ISaveFileManager
    {
        string GetFullPath(string folder);
        void SaveFile(byte[] file, string fileName, string path);
        void OpenFile(string path);
        string GetFullPathForImages(string folder);
    }
}
