/// <summary>
/// Disabilities as flags, in the desk editor's dropdown order: index i is 1 << i.
/// </summary>
[System.Flags]
public enum Disability : int
{
    None = 1,
    Physical = 2,
    Sight = 4,
    Auditory = 8,
    Mental = 16,
    All = ~0
}

public enum DisabilityProblemEvent
{
    Invalid = 0,
    NotEnoughSurface,
    NoDeskFound,
    ProperChair,
    PointDeskAtDoor,
    DeskLamp,
    NoDoorFound,
    ProperDoor,
    PathToDeskNotFound
}

public enum DisabilityProblemSeverity
{
    Information,
    Warning,
    Error
}

public enum DisabilityHintEvent
{
    OnMenuItemSelect
}
