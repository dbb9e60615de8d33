namespace cscontext3d
{
    /// <summary>
    /// What a renderer whose requirements are missing reports to do about them.
    /// </summary>
    public enum MissingRequirementAction
    {
        InternalError
    }
}
