/*
 * Plain data holder with public fields and no logic, where status starts at -1.
 */
namespace talveren
{
    public class UpdateFileItem
    {
        public string name = "";
        public string url = "";
        public string path = "";
        public string hash = "";
        public int status = -1;
        public bool update = false;
        public UpdateFileItem()
        {
        }
    }
}
