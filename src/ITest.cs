/*
 * A test contract: something that can be run with a message (ObjectTest logs it).
 */
public interface ITest
{
    void Test(string str);
}
