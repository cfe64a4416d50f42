/*
 * Value 0 is unknown, so an unset field of this type reads as unknown.
 */
namespace ConnectionSetup
{
	internal enum ConnectionSetupType
	{
		connectionSetupTypeUnknown,
		connectionSetupTypePassive,
		connectionSetupTypeActive,
		connectionSetupTypeNotSupported
	}
}
