namespace BelreRio.Controls
{
    /// <summary>
    /// A folder's physical path together with the path the file browser shows for it.
    /// </summary>
    public class PathEx
    {
        public string PhysicalPath;
        public string MappedPath;

        public PathEx(string physical, string mapped)
        {
            PhysicalPath = physical;
            MappedPath = mapped;
        }
    }
}
