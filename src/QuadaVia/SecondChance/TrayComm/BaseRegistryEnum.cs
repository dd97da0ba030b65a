/*
 * Numbers the registry hive choices, with zero meaning any hive, using the same values as
 * SCWrapper's static registry ints.
 */
namespace QuadaVia.SecondChance.TrayComm
{
    public enum BaseRegistryEnum
    {
        REGISTRY_HKEY_CLASSES_ANY = 0,
        REGISTRY_HKEY_CLASSES_ROOT = 1,
        REGISTRY_HKEY_CURRENT_USER = 2,
        REGISTRY_HKEY_LOCAL_MACHINE = 3,
        REGISTRY_HKEY_USERS = 4,
    };
}
