public class PadManager_Switch
{
}
