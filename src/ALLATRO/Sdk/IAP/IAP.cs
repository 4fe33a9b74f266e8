// Declares the ALLATRO.Sdk.IAP namespace that the splash and main menu import; nothing in it is used.
namespace ALLATRO.Sdk.IAP
{
}
