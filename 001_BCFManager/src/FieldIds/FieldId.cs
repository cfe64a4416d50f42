/*
 * Numbered in declaration order: fieldIdUnknown is 0 and the default, fieldIdOwner 1, up to
 * fieldIdApprovers 16.
 */
namespace FieldIds
{
	internal enum FieldId
	{
		fieldIdUnknown,
		fieldIdOwner,
		fieldIdTitle,
		fieldIdStatus,
		fieldIdType,
		fieldIdMilestone,
		fieldIdArea,
		fieldIdPriority,
		fieldIdVisibility,
		fieldIdDeadline,
		fieldIdDescription,
		fieldIdCustomSelect1,
		fieldIdCustomSelect2,
		fieldIdCustomText1,
		fieldIdCustomText2,
		fieldIdLabels,
		fieldIdApprovers
	}
}
