/*
 * A node of a book's directory as KnowleageWindow lists it: its id and name.
 */
public interface IDataInterface
{
    int ID { get; }
    string NAME { get; }
}
