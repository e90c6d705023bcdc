/*
 * Splits PascalCase text into words, e.g. "WeekendDay" becomes "Weekend Day", while capital runs
 * like "ID" stay together.
 */
namespace HelperLibrary
{
	public static class EnumEx
	{
		public static string GetText(string textFromType)
		{
			for (int index = 1; index < textFromType.Length; index++)
			{
				if (char.IsUpper(textFromType[index]) && char.IsLower(textFromType[index - 1]))
				{
					textFromType = textFromType.Insert(index++, " ");
				}
			}
			return textFromType;
		}
	}
}
