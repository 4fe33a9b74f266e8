/*
 * Marks a class with a prefab name and a persistence flag; the one-argument constructor sets
 * Persistent to false.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class PrefabAttribute : Attribute {
	public readonly string Name;
	public readonly bool Persistent;

	public PrefabAttribute (string name, bool persistent) {
		Name = name;
		Persistent = persistent;
	}

	public PrefabAttribute (string name) {
		Name = name;
		Persistent = false;
	}
}
