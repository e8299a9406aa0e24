// Stand-in for the GM client's environment (the operator's address sent with each change).
namespace RennoFen.GMTool.GmClientCommon
{
    /// <summary>
    /// Client environment. Ip is the address recorded as RegIP; here it is the local machine.
    /// </summary>
    public class Env
    {
        private static Env instance;

        public static Env Instance
        {
            get
            {
                if (instance == null)
                    instance = new Env();
                return instance;
            }
        }

        private string ip = "127.0.0.1";

        public string Ip
        {
            get { return ip; }
            set { ip = value; }
        }
    }
}
