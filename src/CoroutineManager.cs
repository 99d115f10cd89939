using UnityEngine;
using System.Collections;

public class CoroutineManager : MonoBehaviour {
    private static CoroutineManager _core;
    /// <summary>
    /// Created on first access. Coroutines only advance while this hidden object exists and
    /// updates.
    /// </summary>
    public static CoroutineManager Core 
    {
        get {
            if( _core == null ) {
                var go = new GameObject();
                go.name = "CoroutineManager";
                _core = go.AddComponent<CoroutineManager>();
            }
            return _core;
        }
    }

    /// <summary>
    /// Head of a doubly linked list. New nodes go on top, so each pass steps the newest coroutine
    /// first.
    /// </summary>
    private CoroutineNode first;
    private int currentFrame;
    private float currentTime;
    private CoroutineNode coroutine;
    private CoroutineNode listNext;



    void Update() {
        updateAllCoroutines( Time.frameCount, Time.time );
    }


    // Starts a coroutine
    public CoroutineNode startCoroutine( IEnumerator fiber ) {
        if( fiber == null ) {
            return null;
        }

        var coroutine = new CoroutineNode( fiber );
        addCoroutine( coroutine );
        return coroutine;
    }


    // Starts a coroutine that repeats a IEnumerable
    public CoroutineNode startCoroutine( IEnumerable fiberSource ) {
        if( fiberSource == null ) {
            return null;
        }

        var coroutine = new CoroutineNode( fiberSource );
        addCoroutine( coroutine );
        return coroutine;
    }


    // Stop all coroutines
    public void stopAllCoroutines() {
        // Only the head is dropped. Dropped nodes never get finished set, so nothing waiting on
        // them resumes.
        first = null;
    }


    // Check if any coroutines are running
    public bool hasCoroutines() {
        return first != null;
    }


    // Updates all coroutines
    public void updateAllCoroutines( int frame, float time ) {
        currentFrame = frame;
        currentTime = time;

        coroutine = first;

        while( coroutine != null ) {
            listNext = coroutine.listNext; // We save this before the loop because the coroutine could finish and pop from the stack

            // Waits on Time.time stop while Time.timeScale is 0. Frame waits keep counting.
            if( coroutine.waitForFrame > 0 && frame >= coroutine.waitForFrame ) {
                // waitForFrame is ready, continue cycling
                coroutine.waitForFrame = -1; // We reset waitForFrame to -1 so we don't cycle again through this condition until waitForFrame is set again
                updateCoroutine( coroutine );
            } else if( coroutine.waitForTime > 0 && time >= coroutine.waitForTime ) {
                // waitForTime is ready, continue cycling
                coroutine.waitForTime = -1;
                updateCoroutine( coroutine );
            } else if( coroutine.waitForCoroutine != null && coroutine.waitForCoroutine.finished ) {
                // waitForCoroutine is ready, continue cycling
                coroutine.waitForCoroutine = null;
                updateCoroutine( coroutine );
            } else if( coroutine.waitForBool == true ) {
                // waitForBool is true, continue cycling
                coroutine.waitForBool = false;
                updateCoroutine( coroutine );
            } else if( coroutine.waitForFrame == -1 && coroutine.waitForTime == -1 && coroutine.waitForCoroutine == null ) {
                // The conditions are all marked to false/-1, continue cycling
                updateCoroutine( coroutine );
            }

            coroutine = listNext;
        }
    }


    // Updates a single coroutine
    private void updateCoroutine( CoroutineNode coroutine ) {
        // Check if the coroutine is paused
        if( coroutine.paused ) {
            return;
        }

        // Process next yield
        if( coroutine.fiberEnum.MoveNext() ) {
            // Get yield value, or, if null, make it 1
            object yieldValue = coroutine.fiberEnum.Current ?? 1;

            // Types are matched exactly, so a double, long or enum yield throws instead of
            // waiting.
            if( yieldValue.GetType() == typeof( int ) ) {
                coroutine.waitForFrame = (int)yieldValue; // Wait for a specified number of frames
                // Yielding 2 at frame 100 resumes the first update at or after frame 102.
                coroutine.waitForFrame += currentFrame; // Modify value so it won't be used by coroutineManager until the newly specified frame is reached
            } else if( yieldValue.GetType() == typeof( float ) ) {
                coroutine.waitForTime = (float)yieldValue; // Wait for a specified number of seconds
                // Yielding 0.5f at time 3.0 resumes the first update at or after 3.5.
                coroutine.waitForTime += currentTime; // Modify value so it won't be used by coroutineManager until the newly specified time is reached
            } else if( yieldValue.GetType() == typeof( CoroutineNode ) ) {
                coroutine.waitForCoroutine = (CoroutineNode)yieldValue; // Wait for another coroutine to finish
            } else if( yieldValue.GetType() == typeof( bool ) ) {
                coroutine.waitForBool = (bool)yieldValue; // Continue on the next update
            } else {
                throw new System.ArgumentException( "CoroutineScheduler: Unexpected coroutine yield type: " + yieldValue.GetType() );
            }
        } else {
            // Coroutine finished
            coroutine.finished = true;
            // This removal during the loop in updateAllCoroutines is why that loop saves listNext
            // first.
            removeCoroutine( coroutine );
        }
    }


    // Adds a coroutine to the linked list (on top)
    public void addCoroutine( CoroutineNode coroutine ) {
        // A node added while the list is being updated sits ahead of the current position. It is
        // not stepped until the next frame.
        if( first != null ) {
            coroutine.listNext = first;
            first.listPrevious = coroutine;
        }
        first = coroutine;
    }


    // Removes a coroutine from the linked list
    public void removeCoroutine( CoroutineNode coroutine ) {
        if( first == coroutine ) {
            // it's the first coroutine though (maybe the only one)
            first = coroutine.listNext;
        } else { // it's in the middle
            if( coroutine.listNext != null ) {
                // Not last, so there is one before and one after
                coroutine.listPrevious.listNext = coroutine.listNext;
                coroutine.listNext.listPrevious = coroutine.listPrevious;
            } else if( coroutine.listPrevious != null ) {
                // Is last, no coroutine after
                coroutine.listPrevious.listNext = null;
            }
        }

        coroutine.listPrevious = null;
        coroutine.listNext = null;
    }


    // Pause/Resume a single coroutine
    public void pauseCoroutine( CoroutineNode coroutine ) {
        // The node stays listed. updateCoroutine returns before MoveNext, so the sequence holds
        // its place.
        coroutine.paused = true;
    }

    public void resumeCoroutine( CoroutineNode coroutine ) {
        coroutine.paused = false;
    }


    // Replay a coroutine returning a new coroutine
    public CoroutineNode replayCoroutine( CoroutineNode coroutine ) {
        // Only nodes built from an IEnumerable can restart. Any other node is returned unchanged
        // and stays running.
        if( coroutine.fiberSource != null ) {
            var newCoroutine = new CoroutineNode( coroutine.fiberSource );
            removeCoroutine( coroutine );
            addCoroutine( newCoroutine );
            return newCoroutine;
        }

        return coroutine;
    }
}
