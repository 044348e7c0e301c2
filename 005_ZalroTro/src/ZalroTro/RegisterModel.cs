/*
 * Request data with every field marked Required for DataAnnotations validation; on the bool,
 * Required always passes because a bool is never null.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalroTro
{
    public class RegisterModel
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string Key { get; set; }
        [Required]
        public string Mac { get; set; }
        [Required]
        public string Host { get; set; }
        [Required]
        public string Ip { get; set; }
        [Required]
        public bool Verify { get; set; }
    }
}
