/*
 * Identifies a UI component kind by its type name and by whether the instance is an element. Two
 * keys match only when both fields are equal, with the names compared ordinally.
 */
namespace EVVONEX.UI
{
	//记录某个组件对象的名字和实例关系
	public struct CompInsanceKey
	{
		private string name;//组件类型
		private bool isElement;//实例是否是元素

		public CompInsanceKey(string name, bool isElement)
		{
			this.name = name;
			this.isElement = isElement;
		}

		public bool IsTheSame(string name, bool isElement)
		{
			if (this.name != name)
				return false;
			if (this.isElement != isElement)
				return false;
			return true;
		}

		public bool IsTheSame(CompInsanceKey key)
		{
			if (name != key.name)
				return false;
			if (isElement != key.isElement)
				return false;
			return true;
		}
	}
}
