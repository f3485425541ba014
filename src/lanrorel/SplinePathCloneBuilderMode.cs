/*
 * Two clone-builder modes: CloneIndividual (0) and CloneGroup (1).
 */
namespace lanrorel
{
    public enum SplinePathCloneBuilderMode
    {
        CloneIndividual,
        CloneGroup
    }
}
