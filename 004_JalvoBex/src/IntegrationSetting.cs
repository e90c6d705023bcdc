/*
 * Describes an integration by its key, display name and partner type, and a SAFR subclass adds the
 * user name, password and directory read from its settings.
 */
namespace JalvoBex
{
    public class IntegrationSetting
    {
        public int Sys { get; set; }
        public string Name { get; set; }
        public string Type { get; set; } //SAFR, etc.
    }

    public class IntegrationSettingSafr : IntegrationSetting
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Directory { get; set; }
    }
}
