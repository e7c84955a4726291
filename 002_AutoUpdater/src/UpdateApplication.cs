/*
 * Plain data holder whose public fields stay empty, false or zero until a caller assigns them.
 */
namespace AutoUpdater{
    public class UpdateApplication{
        public string name = "";
        public string url = "";
        public string path = "";
        public string application = "";
        public bool update = false;
        public int error = 0;
        public UpdateApplication(){}
    }
}
