using System.Collections;

/// <summary>
/// One coroutine in CoroutineManager's list, with what it waits on. A new node waits on nothing.
/// </summary>
public class CoroutineNode {
    public CoroutineNode listNext;
    public CoroutineNode listPrevious;
    public IEnumerator fiberEnum;
    public IEnumerable fiberSource;
    public int waitForFrame = -1;
    public float waitForTime = -1;
    public CoroutineNode waitForCoroutine;
    public bool waitForBool;
    public bool paused;
    public bool finished;

    public CoroutineNode(IEnumerator fiber) {
        fiberEnum = fiber;
    }

    // Kept as fiberSource so that replayCoroutine can start it over.
    public CoroutineNode(IEnumerable fiberSource) : this(fiberSource.GetEnumerator()) {
        this.fiberSource = fiberSource;
    }
}
