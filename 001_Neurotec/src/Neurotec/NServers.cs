/*
 * Holds the endpoint addresses of the license service, the distributor host list and the
 * activation server.
 */
namespace Neurotec
{
    public class NServers
    {
        public const string NeuroServices = "http://pserver.licensing.example/cgi-bin/xservice.cgi";
        public const string NeuroDistributorList = "http://licensing.example/DISTRIBUTOR_LIST_PATH/distributor_hosts.txt";
        public const string NeuroActivationServer = "http://activation1.licensing.example/cgi-bin/ACTIVATION_PATH.cgi";
    }
}
