/*
 * Pairs a subtype value with a friendlier label for the same subtype.
 */
namespace Syvetix.EFP
{
    public class LiabilitySubType
    {
        public string SubType { get; set; }
        public string FriendlySubType { get; set; }
    }
}
