/*
 * Chooses the circle popup's menu: Create for an empty tile, Upgrade for a selected tower.
 */
namespace BE
{
	public enum CircleMenuType
	{
		Create,
		Upgrade,
	};
}
