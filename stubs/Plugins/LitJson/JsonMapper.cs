// Stand-in for LitJson (namespace LitJson): the game's files name the namespace but call none of its members, so it holds only the mapper's name.
namespace LitJson
{
	public static class JsonMapper
	{
	}
}
