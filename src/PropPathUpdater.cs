/*
 * Checks, one desk at a time and spread across frames, whether a path exists from each queued desk
 * to some door. Begin clears path marks on the floor grid and starts a run. Update then takes
 * props from the queue, schedules an async path from the prop to its nearest door, and polls the
 * result each frame. When no path is found it tries the next nearest door, and it sets or clears
 * PathToDeskNotFound on the prop. Once the queue is empty, the floor texture is refreshed and done
 * is set again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PropPathUpdater : Singleton<PropPathUpdater>
{
    Queue<Prop> propsToUpdate = new Queue<Prop>();
    /// <summary>
    /// done is true between runs, and EnqueueProp and Begin act only while it is true, so props
    /// offered during a run are not queued.
    /// </summary>
    bool done = true;
    /// <summary>
    /// nextProp asks Update to take the next queued prop, and nextPath asks it to schedule a path
    /// to the door at currentNearestDoor.
    /// </summary>
    bool nextPath;
    bool nextProp;

    Prop currentProp;
    int currentNearestDoor;
    List<KeyValuePair<float, Prop>> nearestDoors;
    
    void Update()
    {
        if(nextProp)
        {
            if(propsToUpdate.Count > 0)
            {
                currentProp = propsToUpdate.Dequeue();
                nextPath = true;
                nextProp = false;
            }
            else
            {
                FloorVisualizer.instance.UpdateTexture();
                nextPath = false;
                nextProp = false;
                done = true;
                return;
            }
        }

        if(nextPath)
        {
            if(currentProp == null)
            {
                currentNearestDoor = 0;
                nextProp = true;
                nextPath = false;
            }
            else
            {
                Vector3 centerPos = currentProp.transform.position;
                // The start point becomes the position of the prop's last PropArea, or the prop's
                // own position when it has none.
                foreach(var area in currentProp.propAreas) centerPos = area.transform.position;

                if(currentNearestDoor == 0)
                {
                    // The door list is built only at index 0, so retries for the same prop reuse
                    // it.
                    nearestDoors = Props.GetNearestSpawnedPropBySpecialType(SpecialPropType.Door, centerPos, Disability.All).ToList();
                }
                if(nearestDoors.Count == 0)
                {
                    // With no door at all, the desk cannot be reached.
                    Singleton<DisabilityProblems>.instance.SetEvent(currentProp, DisabilityProblemEvent.PathToDeskNotFound);
                    nextProp = true;
                    nextPath = false;
                    return;
                }
                Prop door = nearestDoors[currentNearestDoor].Value;
                
                // The target is set back from the door by the template's x dimension along the
                // door's local z.
                Vector3 offset = door.transform.TransformDirection(new Vector3(0, 0, door.propTemplate.dimensions.x));
                Vector3 doorPosition = door.transform.position - offset;
                FloorVisualizer.instance.SchedulehAsyncDisplayPath(centerPos, doorPosition, 0.5f);

                nextPath = false;
            }
        }
        
        // This is polled every frame, and only a NotFound or Found result advances to another door
        // or prop.
        var result = FloorVisualizer.instance.DisplayAsyncPath(0.5f);
        if(result == AsyncDisplayPathStatus.NotFound || result == AsyncDisplayPathStatus.Found)
        {
            // With three doors, NotFound at index 0 or 1 retries the next door, while NotFound at
            // index 2 flags the prop.
            if(result == AsyncDisplayPathStatus.NotFound && currentNearestDoor < nearestDoors.Count-1)
            {
                ++currentNearestDoor;
                nextPath = true;
                return;
            }

            if(result == AsyncDisplayPathStatus.Found)
            {
                currentNearestDoor = 0;
                nextProp = true;
                Singleton<DisabilityProblems>.instance.UnsetEvent(currentProp, DisabilityProblemEvent.PathToDeskNotFound);
            }
            else
            {
                currentNearestDoor = 0;
                nextProp = true;
                Singleton<DisabilityProblems>.instance.SetEvent(currentProp, DisabilityProblemEvent.PathToDeskNotFound);
            }
        }
    }

    public void EnqueueProp(Prop prop)
    {
        if(done)
        {
            if(!propsToUpdate.Contains(prop)) propsToUpdate.Enqueue(prop);
        }
    }

    public void Begin()
    {
        if(done)
        {
            var grid = FloorVisualizer.instance.grid;
            // GetUpperBound gives the last valid index, which is why both loops are inclusive.
            int width = grid.GetUpperBound(0);
            int height = grid.GetUpperBound(1);
            for(int x = grid.GetLowerBound(0); x <= width; ++x)
            {
                for(int y = grid.GetLowerBound(1); y <= height; ++y)
                {
                    grid[x, y].UnsetPath();
                }
            }
            nextProp = true;
            done = false;
        }
    }
    
}
