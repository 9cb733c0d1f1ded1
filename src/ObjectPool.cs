/*
 * Reuses objects by keeping them in two lists: objectPool holds idle items and objects holds items
 * that have been handed out. GetObject moves an idle item, taken through GetLastItem, into
 * objects. When nothing is idle, it calls the generator instead. PutObject moves one item back to
 * the idle list, and Reset moves every handed-out item back. The constructor can fill the idle
 * list ahead of time with size generated items.
 */
using System;
using System.Collections.Generic;


public class ObjectPool<T>
{
    private Func<T> _objectGenerator;

    private List<T> _objects = new List<T>();
    private List<T> _objectPool = new List<T>();

    public List<T> objects {
        get { return _objects; }
    }

    public List<T> objectPool {
        get { return _objectPool; }
    }

    public ObjectPool(Func<T> objectGenerator, Int32 size = 0)
    {
        // A null generator throws here in the constructor, before any GetObject call could reach
        // it.
        if (ReferenceEquals(objectGenerator, null))
        {
            throw new ArgumentNullException("objectGenerator");
        }

        _objectGenerator = objectGenerator;

        for (Int32 i = 0; i < size; i++)
        {
            T item = _objectGenerator();

            _objectPool.Add(item);
        }
    }

    public virtual T GetObject()
    {
        if (_objectPool.Count > 0)
        {
            T result = _objectPool.GetLastItem();

            _objectPool.Remove(result);
            _objects.Add(result);

            return result;
        }

        T item = _objectGenerator();

        _objects.Add(item);

        return item;
    }

    public void Reset()
    {
        while (_objects.Count > 0)
        {
            T item = _objects[0];

            _objectPool.Add(item);
            _objects.Remove(item);
        }
    }

    public void PutObject(T item)
    {
        _objectPool.Add(item);
        _objects.Remove(item);
    }
}
