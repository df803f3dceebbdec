using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Ixdalin.MessageBroker.Contracts.Payloads;
using AcsEventModel = Ixdalin.Ams.Api.Models.Events.AcsEvent;

namespace Ixdalin.Ams.Api.Application.Services.Events
{
    /// <summary>
    /// Integration-service events to AcsEvent rest payload mapper.
    /// </summary>
    public class AcsEventMapper : IAcsEventMapper
    {
        /// <summary>
        /// Sixteen 'X' characters. The same string replaces masked fields and any matching text
        /// inside DisplayText, so a masked value never shows its length.
        /// </summary>
        private static readonly string _maskedValue = new string('X', 16);
        private readonly IMapper _mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="AcsEventMapper" /> class.
        /// </summary>
        /// <param name="mapper">The automation mapper.</param>
        public AcsEventMapper(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>Maps the specified ams event.</summary>
        /// <param name="amsEvent">The ams event.</param>
        /// <param name="grantedDivisions">The granted divisions for the user.</param>
        /// <returns>Returns the <see cref="AcsEventModel"/>, null if user doesnt have access for the event to retreive.</returns>
        public AcsEventModel? Map(AmsEvent amsEvent, IReadOnlyList<string> grantedDivisions)
        {
            if (amsEvent is null || grantedDivisions is null)
            {
                return default;
            }

            // Mapping happens first so that the masking below works on the output model; the
            // source event is never changed.
            var amsEventModel = _mapper.Map<AmsEvent, AcsEventModel>(amsEvent);

            // user does not have access level permission to retrieve the device events
            // this scenario only for if person and device division mismatch, then filter such devices
            // if device & person have same division, retrieve the device event and make PII masked for person logs.
            if (amsEvent.DeviceDivisionId is not null && NoPermissionGranted(amsEvent.DeviceDivisionId))
            {
                return default;
            }

            // Start: PII masking.

            var displayText = amsEventModel.DisplayText;

            // mask response column if divisions are mismatch with users access levels.
            if (NoPermissionGranted(amsEvent.PersonDivisionId))
            {
                // Values are cut out of DisplayText before the fields are overwritten, because
                // after that the original values can no longer be read from the model.
                if (!string.IsNullOrEmpty(displayText))
                {
                    if (!string.IsNullOrEmpty(amsEventModel.CredentialHolderId))
                    {
                        // string.Replace here is ordinal and case-sensitive, so a name written in
                        // a different case inside DisplayText stays visible.
                        displayText = displayText.Replace(amsEventModel.CredentialHolderId, _maskedValue);
                    }

                    if (!string.IsNullOrEmpty(amsEventModel.CredentialHolderLastName))
                    {
                        displayText = displayText.Replace(amsEventModel.CredentialHolderLastName, _maskedValue);
                    }

                    if (!string.IsNullOrEmpty(amsEventModel.CredentialHolderFirstName))
                    {
                        displayText = displayText.Replace(amsEventModel.CredentialHolderFirstName, _maskedValue);
                    }
                }

                // All three holder fields are masked even when they were empty, so a masked event
                // cannot be told apart by which fields were blank.
                amsEventModel.CredentialHolderId = _maskedValue;
                amsEventModel.CredentialHolderLastName = _maskedValue;
                amsEventModel.CredentialHolderFirstName = _maskedValue;
            }

            if (NoPermissionGranted(amsEvent.CredentialDivisionId))
            {
                if (!string.IsNullOrEmpty(displayText))
                {
                    if (!string.IsNullOrEmpty(amsEventModel.CredentialId))
                    {
                        displayText = displayText.Replace(amsEventModel.CredentialId, _maskedValue);
                    }

                    // CredentialNo is read from the source event, not the model, while
                    // CredentialId comes from the model.
                    if (!string.IsNullOrEmpty(amsEvent.CredentialNo))
                    {
                        displayText = displayText.Replace(amsEvent.CredentialNo, _maskedValue);
                    }
                }

                amsEventModel.CredentialId = _maskedValue;
                amsEventModel.CredentialNo = _maskedValue;
            }

            // For areas only DisplayText is changed; no area field on the model is overwritten in
            // this block.
            if (NoPermissionGranted(amsEvent.AreaDivisionId))
            {
                if (!string.IsNullOrEmpty(displayText))
                {
                    if (!string.IsNullOrEmpty(amsEvent.AreaId))
                    {
                        displayText = displayText.Replace(amsEvent.AreaId, _maskedValue);
                    }

                    if (!string.IsNullOrEmpty(amsEvent.AreaName))
                    {
                        displayText = displayText.Replace(amsEvent.AreaName, _maskedValue);
                    }
                }
            }

            amsEventModel.DisplayText = displayText;

            // End: PII masking.

            return amsEventModel;

            // Local methods
            bool NoPermissionGranted(string? value)
            {
                // A null division counts as granted, so events with no division id are never
                // masked. Matching is case-insensitive, so "DIV1" and "div1" are the same
                // division.
                return value != null &&
                       !grantedDivisions.Contains(value, StringComparer.InvariantCultureIgnoreCase);
            }
        }
    }
}
