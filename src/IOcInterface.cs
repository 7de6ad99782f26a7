/*
 * Marks a component that takes part in the knowledge point's object events (OcResponse).
 */
public interface IOcInterface
{
}
