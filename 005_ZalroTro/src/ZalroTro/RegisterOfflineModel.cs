/*
 * Request data with email, key, MAC and node count, all marked Required, but no host or IP.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalroTro
{
    public class RegisterOfflineModel
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string Key { get; set; }
        [Required]
        public string Mac { get; set; }
        [Required]
        public int NodeCount { get; set; }
    }
}
