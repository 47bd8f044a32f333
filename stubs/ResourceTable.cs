// Stand-in for the program's hidden string table, which is not part of this library.
// It decodes nothing: every id gives a placeholder that names it, such as "#3716".
namespace Resources
{
    /// <summary>
    /// Stand-in for the program's string table: returns "#" and the id for every id.
    /// </summary>
    public class ResourceTable
    {
        /// <summary>
        /// Returns the placeholder of the string with this id.
        /// </summary>
        public static object Vv8XjNQx8L(int id)
        {
            return "#" + id;
        }
    }
}
