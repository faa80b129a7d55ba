/*
 * Declares UIUtility, a class with no members.
 */
using UnityEngine;

namespace Modules.UI
{
	public class UIUtility
	{
    }
}
