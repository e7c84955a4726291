/*
 * Plain data holder with public fields and no logic, defaulting to empty strings, false and zero.
 */
namespace talveren
{
    public class UpdateApplication
    {
        public string name = "";
        public string url = "";
        public string path = "";
        public string application = "";
        public bool update = false;
        public int error = 0;
        public UpdateApplication()
        {
        }
    }
}
