/*
 * One progress report of an IAbLoader: progress (1 = done, below 0 = failed), the loaded object,
 * and the loader that made it.
 */
public class AbLoaderProgress<T>
{
    public float progress;
    public T obj;
    public IAbLoader abLoader;

    public AbLoaderProgress(IAbLoader abLoader)
    {
        this.abLoader = abLoader;
    }
}
