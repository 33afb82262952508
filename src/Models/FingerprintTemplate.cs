/*
 * Holds one enrolled user's fingerprint template bytes with its size, name and enrollment time.
 */
using System;

namespace EVVOLIX.Models
{
    public class FingerprintTemplate
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public byte[] Template { get; set; }
        public int TemplateSize { get; set; }
        public DateTime EnrolledAt { get; set; }
    }
}
