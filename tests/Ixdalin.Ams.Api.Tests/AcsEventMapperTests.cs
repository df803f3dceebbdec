/*
 * Checks how AcsEventMapper, built over an AutoMapper configuration with AmsProfile, trims an
 * AmsEvent for a client holding a list of granted division ids. The test event has a device,
 * person, credential and area division, and each defaults to the one granted division. Each case
 * therefore changes one division and checks which fields, and which parts of DisplayText, turn
 * into the mask.
 */
using AutoMapper;
using Ixdalin.Ams.Api.Application.Services.Events;
using Ixdalin.Ams.Api.Infrastructure.AutoMapper;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Xunit;

namespace Ixdalin.Ams.Api.Tests
{
    /// <summary>What an event shows a stream client, by the divisions the client is granted.</summary>
    public class AcsEventMapperTests
    {
        /// <summary>
        /// Expected in place of each hidden field and of each hidden value where it appears inside
        /// DisplayText.
        /// </summary>
        private const string Masked = "XXXXXXXXXXXXXXXX";
        private static readonly string[] Granted = { "division-a" };

        /// <summary>
        /// Built from AmsProfile, so the cases exercise that profile's mappings as well as the
        /// masking.
        /// </summary>
        private static readonly AcsEventMapper Mapper =
            new AcsEventMapper(new MapperConfiguration(config => config.AddProfile<AmsProfile>()).CreateMapper());

        /// <summary>
        /// With no arguments every division is the granted one, so the event is visible in full.
        /// DisplayText embeds the holder names and id, the credential number and id, and the area
        /// name and id, so the masking of each shows in the text.
        /// </summary>
        private static AmsEvent Event(string device = "division-a", string person = "division-a", string credential = "division-a", string area = "division-a") => new AmsEvent
        {
            Id = "event-1",
            DisplayText = "Jane Doe (holder-jane) used card 1001 (card-1001) in Lobby (area-lobby)",
            DeviceDivisionId = device,
            CredentialHolderId = "holder-jane",
            CredentialHolderFirstName = "Jane",
            CredentialHolderLastName = "Doe",
            PersonDivisionId = person,
            CredentialId = "card-1001",
            CredentialNo = "1001",
            CredentialDivisionId = credential,
            AreaId = "area-lobby",
            AreaName = "Lobby",
            AreaDivisionId = area,
        };

        [Fact]
        public void Map_DivisionsNotGranted_HideTheEventOrMaskTheirParts()
        {
            // An ungranted device division hides the whole event: Map returns null instead of a
            // masked copy.
            Assert.Null(Mapper.Map(Event(device: "division-b"), Granted));

            // The granted id is upper case and the event's divisions are lower case, so a full,
            // unmasked result shows that division ids compare without regard to case.
            var all = Mapper.Map(Event(), new[] { "DIVISION-A" });
            Assert.Equal("Jane Doe (holder-jane) used card 1001 (card-1001) in Lobby (area-lobby)", all.DisplayText);

            // An ungranted person division masks the holder id and both names, in the fields and
            // in the text, while the credential data stays as it was.
            var person = Mapper.Map(Event(person: "division-b"), Granted);
            Assert.Equal($"{Masked} {Masked} ({Masked}) used card 1001 (card-1001) in Lobby (area-lobby)", person.DisplayText);
            Assert.Equal(new[] { Masked, Masked, Masked }, new[] { person.CredentialHolderId, person.CredentialHolderFirstName, person.CredentialHolderLastName });
            Assert.Equal("card-1001", person.CredentialId);

            var credential = Mapper.Map(Event(credential: "division-b"), Granted);
            Assert.Equal($"Jane Doe (holder-jane) used card {Masked} ({Masked}) in Lobby (area-lobby)", credential.DisplayText);
            Assert.Equal(new[] { Masked, Masked }, new[] { credential.CredentialId, credential.CredentialNo });

            var area = Mapper.Map(Event(area: "division-b"), Granted);
            Assert.Equal($"Jane Doe (holder-jane) used card 1001 (card-1001) in {Masked} ({Masked})", area.DisplayText);

            // Traced with CredentialNo and AreaId emptied: card-1001 and Lobby are masked, but the
            // text keeps 1001 and area-lobby. Empty field values are therefore not searched for in
            // DisplayText, and the text's own words stay.
            var emptyValues = Event(credential: "division-b", area: "division-b");
            emptyValues.CredentialNo = "";
            emptyValues.AreaId = "";
            Assert.Equal($"Jane Doe (holder-jane) used card 1001 ({Masked}) in {Masked} (area-lobby)", Mapper.Map(emptyValues, Granted).DisplayText);
        }
    }
}
