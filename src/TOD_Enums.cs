/// <summary>
/// Four enums with at most one member each; TOD_ReflectionType has none.
/// </summary>
public enum TOD_AmbientType { Flat }

public enum TOD_FogType { Color }

public enum TOD_ReflectionType { }

public enum TOD_StarsPositionType { Rotating }
