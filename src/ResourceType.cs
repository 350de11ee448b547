using System;

public enum ResourceType
{
    Material,
    Happiness,
    Science
}
