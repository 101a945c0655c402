/*
 * Help request for one resource definition. `EnergyHelpModel` looks up `ResourceDefTypeId` among
 * the help item definitions and treats the request as finished once `GivenAmount` reaches
 * `RequestedAmount`.
 */
using System.Collections.Generic;

namespace Guilds.Models.Requests
{
    public class HelpRequest:Request
    {
        public string ResourceDefTypeId { get; set; }
        public int GivenAmount { get; set; }
        public int RequestedAmount { get; set; }
        public int AssignedAmount { get; set; }
        public List<string> HelpedUsersIds { get; set; }
    }
}
