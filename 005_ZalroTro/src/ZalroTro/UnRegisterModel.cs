/*
 * Request data naming a license by email and key plus a source and a target MAC, all marked
 * Required.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalroTro
{
    public class UnRegisterModel
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string Key { get; set; }
        [Required]
        public string FromMac { get; set; }
        [Required]
        public string ToMac { get; set; }
    }
}
