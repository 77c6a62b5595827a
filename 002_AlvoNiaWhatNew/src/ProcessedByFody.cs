/// <summary>
/// This class contains constant that let know if the
/// dlls are processed by Fody. 
/// </summary>
internal class ProcessedByFody
{
    /// <summary>
    /// Fody version used.
    /// </summary>
    internal const string FodyVersion = "2.0.6";
 
    /// <summary>
    /// Realm plugin used as AssemblyToProcess.
    /// </summary>
    internal const string RealmWeaver = "1.6.0.0";
}
