/*
 * Carries a status and two strings as public fields; a new instance starts as Initializing with
 * 'Loading...' and a placeholder task name.
 */
namespace CyteNix
{
    public enum ProgressStatus
    {
        Initializing,
        Working,
        Finished,
        Error
    }

    public class ProgressParams
    {
        public ProgressStatus status;
        public string strSaveLoad;
        public string strTask;

        public ProgressParams()
        {
            strSaveLoad = "Loading...";
            strTask = "task name here";
            status = ProgressStatus.Initializing;

        }
    }
}
