// Stand-in for the JSON library that the store plugin hands values in: a node holds its text;
// AsInt reads it as a number, 0 when it is none.
namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual string Value { get; set; } = "";

		public int AsInt { get { int v; return int.TryParse(Value, out v) ? v : 0; } }
	}

	public class JSONData : JSONNode
	{
		public JSONData(string value) { Value = value; }

		public JSONData(int value) { Value = value.ToString(); }
	}
}
