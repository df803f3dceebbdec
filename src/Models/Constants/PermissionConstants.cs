/*
 * Maps six claim URIs, all built on one shared base, to short permission names. PermissionClaims
 * lists the URIs, and ConvertToPermission translates a single URI, throwing for any other value.
 */
using System;
using System.Collections.Generic;

namespace Ixdalin.Ams.Api.Models.Constants
{
    /// <summary>
    /// One source for all names/claims we deal with...
    /// </summary>
    public static class PermissionConstants
    {
        /// <summary>
        /// Every value here is const, so the combined claim strings can serve as constant patterns
        /// in the switch below.
        /// </summary>
        private const string _claimsBase = "http://boschsecurity.com/claims";

        private const string _canUseApiClaim = _claimsBase + "/canuseintegrationapi";
        private const string _canIssueDoorCommandsClaim = _claimsBase + "/canissuedoorcommands";
        private const string _canIssueReaderCommandsClaim = _claimsBase + "/canissuereadercommands";
        private const string _canIssueControllerCommandsClaim = _claimsBase + "/canissuecontrollercommands";
        private const string _canSpecialDoorCommandsClaim = _claimsBase + "/canissuespecialdoorcommands";
        private const string _canIssueDipDopCommandsClaim = _claimsBase + "/canissuedipdopcommands";

        /// <summary>
        /// These are the short names that ConvertToPermission returns, and each one pairs with the
        /// claim constant at the same position above.
        /// </summary>
        private const string _canUseApi = "API";
        private const string _canIssueDoorCommands = "Door";
        private const string _canIssueReaderCommands = "Reader";
        private const string _canIssueControllerCommands = "Controller";
        private const string _canSpecialDoorCommands = "SpecialDoor";
        private const string _canIssueDipDopCommands = "DipDop";

        public static IEnumerable<string> PermissionClaims
        {
            get
            {
                // A new array is built on every read, so callers never share one instance.
                return new[] {
                    _canUseApiClaim,
                    _canIssueDoorCommandsClaim,
                    _canIssueReaderCommandsClaim,
                    _canIssueControllerCommandsClaim,
                    _canSpecialDoorCommandsClaim,
                    _canIssueDipDopCommandsClaim
                };
            }
        }

        public static string ConvertToPermission(string claim)
        {
            // Matching is exact and case-sensitive. The door-commands claim URI yields "Door",
            // while an unlisted or differently cased claim, or null, falls to the discard and
            // throws ArgumentOutOfRangeException.
            return claim switch
            {
                _canUseApiClaim => _canUseApi,
                _canIssueDoorCommandsClaim => _canIssueDoorCommands,
                _canIssueReaderCommandsClaim => _canIssueReaderCommands,
                _canIssueControllerCommandsClaim => _canIssueControllerCommands,
                _canSpecialDoorCommandsClaim => _canSpecialDoorCommands,
                _canIssueDipDopCommandsClaim => _canIssueDipDopCommands,
                _ => throw new ArgumentOutOfRangeException(nameof(claim)),
            };
        }
    }
}
