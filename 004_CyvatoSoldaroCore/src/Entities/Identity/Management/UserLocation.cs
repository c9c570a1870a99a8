/*
 * Stores a user's latitude and longitude together with a LoginDate. It does not derive from a base
 * entity class, so it declares its own Id, which EF Core takes as the key by convention.
 */
using Cyvato.Soldaro.Core.Common;
using Cyvato.Soldaro.Core.Entities.Soldaro;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Cyvato.Soldaro.Core.Entities.Identity.Management
{
    [Table("UserLocations", Schema = "Management")]
    public class UserLocation 
    {
        public int Id { get; set; }
        public int UserId { get; set; }


        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public DateTime LoginDate { get; set; }

        public TbUser User { get; set; }



    }
}
