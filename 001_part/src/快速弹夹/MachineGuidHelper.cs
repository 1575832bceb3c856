/*
 * GetMachineGuid returns null on every call.
 */
namespace 快速弹夹
{
    public static class MachineGuidHelper
    {
        public static string GetMachineGuid()
        {
            return null;
        }
    }
}
