using System;

/// <summary>
/// One delegate per member of TEnum, in the members' order; the function picked by name is the
/// current one (the first until one is picked).
/// </summary>
[Serializable]
public class EnumeratedDelegate<TEnum, TDelegate> where TEnum : struct, Enum where TDelegate : Delegate {
	private TDelegate[] functions;
	public TDelegate CurrentFunction { get; private set; }

	public EnumeratedDelegate(TDelegate[] functions){
		this.functions = functions;
		CurrentFunction = functions[0];
	}

	public void SetFunctionByName(string name){
		int index = Array.IndexOf(Enum.GetNames(typeof(TEnum)), name);
		if (index >= 0) CurrentFunction = functions[index];
	}
}
