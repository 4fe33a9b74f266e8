// Declares the ALLATRO.Sdk.Services.AdsManager namespace that PreStartBoosterPanel imports; nothing in it is used.
namespace ALLATRO.Sdk.Services.AdsManager
{
}
