/*
 * Which way KnowleageWindow steps through the knowledge points.
 */
public enum KnowIndex
{
    Pre,
    Next,
}
