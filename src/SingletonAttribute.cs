/*
 * Marks a class with a Name and an IsDontDestroy flag, both fixed at construction; the
 * one-argument constructor sets the flag to false.
 */
using System;
[AttributeUsage(AttributeTargets.Class, Inherited = true)] // the target is the Class only
public class SingletonAttribute : Attribute
{
    public readonly string Name;
    public readonly bool IsDontDestroy;
    public SingletonAttribute(string _name, bool _isDontDestroy)
    {
        Name = _name;
        IsDontDestroy = _isDontDestroy;
    }
    public SingletonAttribute(string _name)
    {
        Name = _name;
        IsDontDestroy = false;
    }
}
