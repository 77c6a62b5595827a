namespace Alvonia.TortaNiaMobile.Models.ViewModel
{
    /// <summary>
    /// Base class of the models sent to the backend.
    /// </summary>
    public class BaseModel
    {
    }
}
