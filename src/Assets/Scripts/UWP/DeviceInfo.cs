/*
 * Holds device identity strings; the constructor sets every one to the fixed placeholder "TEST",
 * and only OSName can be reassigned from outside the class.
 */
namespace Assets.Scripts.UWP
{
    public class DeviceInfo
    {
        public DeviceInfo()
        {
            Id = "TEST";
            Model = "TEST";
            Manufracturer = "TEST";
            Name = "TEST";
            OSName = "TEST";
        }

        public string Id { get; private set; }
        public string Model { get; private set; }
        public string Manufracturer { get; private set; }
        public string Name { get; private set; }
        public string OSName { get; set; }
    }
}
