using System.Linq;

public static class ObjectExtension {
	public static string ToString2(this object source, string removeNameStr = null) {
		string name = source.GetType().Name;
		if(string.IsNullOrEmpty(removeNameStr) == false) {
			name = name.Replace(removeNameStr, string.Empty);
		}
		// Lists only the public fields, which are read with reflection, as "Type (a : 1, b : 2)".
		return name + " (" + string.Join(", ", source.GetType().GetFields().Select(f => string.Format("{0} : {1}", f.Name, f.GetValue(source)))) + ")";
	}
}
