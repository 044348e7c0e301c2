/*
 * Request data naming a license by email and key, a source and a target MAC, and a node count, all
 * marked Required.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalroTro
{
    public class SetNodeCountModel
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string Key { get; set; }
        [Required]
        public string FromMac { get; set; }
        [Required]
        public string ToMac { get; set; }
        [Required]
        public int NumNodes { get; set; }
    }
}
