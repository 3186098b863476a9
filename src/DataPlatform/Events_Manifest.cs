/*
 * Holds instrumentation data as constants: an XML event manifest in the DataPlatform namespace and
 * a global table of achievement identifier strings. The manifest declares one ButtonPress event
 * with a single string field named Button, the same name as the parameter of
 * Events.SendButtonPress.
 */
namespace DataPlatform
{
    public class EventsManifest
    {
        /// <summary>
        /// Stored as one escaped literal with CRLF line breaks so it reads as a complete XML
        /// document; being static and not readonly, any code can replace it at run time.
        /// </summary>
        public static string Data = "<?xml version=\"1.0\"?>\r\n<EtxManifest xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://schemas.microsoft.com/xbox/instrumentation/1\">\r\n  <Provider>\r\n    <Name>XceSampleProvider</Name>\r\n    <Guid>00000000-0000-0000-0000-000000000000</Guid>\r\n    <Company>Microsoft</Company>\r\n    <Application>XceSampleApp</Application>\r\n    <Contact>Microsoft</Contact>\r\n    <Description>Sample provider</Description>\r\n  </Provider>\r\n  <DefaultSettings>\r\n    <UploadEnabled>OnByDefault</UploadEnabled>\r\n    <PopulationSampleRate>SystemDefault</PopulationSampleRate>\r\n    <Latency>Normal</Latency>\r\n    <Priority>Normal</Priority>\r\n  </DefaultSettings>\r\n  <Events>\r\n    <Event Name=\"ButtonPress\" PopulationSampleRate=\"ProviderDefault\" Latency=\"ProviderDefault\" Priority=\"ProviderDefault\" UploadEnabled=\"ProviderDefault\">\r\n      <Description>One of the four lettered buttons was pressed.</Description>\r\n      <PartC Version=\"1\">\r\n        <Fields>\r\n          <Field Name=\"Button\" Type=\"UnicodeString\">\r\n            <Description>Name of the button pressed.</Description>\r\n          </Field>\r\n        </Fields>\r\n        <Description>One of the four lettered buttons was pressed.</Description>\r\n      </PartC>\r\n    </Event>\r\n  </Events>\r\n</EtxManifest>";
    }
}

/// <summary>
/// Each of the twelve constants pairs with a display name in EM_GameServicesConstants, e.g.
/// achievement_gbi_agent with Achievement_GBI_agent, "GBI agent"; as const values they are compiled
/// into every caller.
/// </summary>
public static class EM_GPGSIds
{
    public const string achievement_gbi_agent = "ACHIEVEMENT_ID_GBI_AGENT";
    public const string achievement_unfriendly_fire = "ACHIEVEMENT_ID_UNFRIENDLY_FIRE";
    public const string achievement_rookie_agent = "ACHIEVEMENT_ID_ROOKIE_AGENT";
    public const string achievement_license_to_kill = "ACHIEVEMENT_ID_LICENSE_TO_KILL";
    public const string achievement_death_tower_explorer = "ACHIEVEMENT_ID_DEATH_TOWER_EXPLORER";
    public const string achievement_never_look_back = "ACHIEVEMENT_ID_NEVER_LOOK_BACK";
    public const string achievement_expert_agent = "ACHIEVEMENT_ID_EXPERT_AGENT";
    public const string achievement_earth_explorer = "ACHIEVEMENT_ID_EARTH_EXPLORER";
    public const string achievement_jungle_explorer = "ACHIEVEMENT_ID_JUNGLE_EXPLORER";
    public const string achievement_city_explorer = "ACHIEVEMENT_ID_CITY_EXPLORER";
    public const string achievement_kill_them_all = "ACHIEVEMENT_ID_KILL_THEM_ALL";
    public const string achievement_dont_look_back = "ACHIEVEMENT_ID_DONT_LOOK_BACK";
}
