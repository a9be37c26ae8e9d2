// Stand-in for Unity's SimpleAnimation component: named clip states whose time runs with their speed on the frame loop; nothing is posed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimpleAnimation : MonoBehaviour
{
    public interface State
    {
        float speed { get; set; }
    }

    class StateImpl : State
    {
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float length => clip != null ? clip.length : 0f;
    }

    [SerializeField] AnimationClip m_Clip;
    [SerializeField] bool m_PlayAutomatically = true;
    [System.NonSerialized] List<StateImpl> states;

    public bool isPlaying => States.Any(s => s.enabled);

    /// <summary>The clip set on the component is the state named "Default".</summary>
    List<StateImpl> States
    {
        get
        {
            if (states == null)
            {
                states = new List<StateImpl>();
                if (m_Clip != null)
                    states.Add(new StateImpl { name = "Default", clip = m_Clip });
            }
            return states;
        }
    }

    void OnEnable()
    {
        if (m_PlayAutomatically)
            Play();
    }

    public void AddState(AnimationClip clip, string name)
    {
        var state = (StateImpl)GetState(name);
        if (state != null)
            state.clip = clip;
        else
            States.Add(new StateImpl { name = name, clip = clip });
        if (m_Clip == null)
            m_Clip = clip;
    }

    public State GetState(string name) => States.FirstOrDefault(s => s.name == name);
    public IEnumerable<State> GetStates() => States.ToArray();

    /// <summary>Plays the first state, the component's own clip.</summary>
    public bool Play() => States.Count > 0 && Play(States[0].name);

    /// <summary>Plays this state from where its time stands and stops the others.</summary>
    public bool Play(string stateName)
    {
        var state = GetState(stateName);
        if (state == null)
            return false;
        foreach (var s in States)
            s.enabled = s == state;
        return true;
    }

    public void Stop()
    {
        foreach (var s in States)
            s.enabled = false;
    }

    public void Rewind()
    {
        foreach (var s in States)
            s.time = 0f;
    }

    /// <summary>A playing state's time moves by speed times the frame time; it stops at either end of its clip.</summary>
    void Update()
    {
        foreach (var s in States.Where(s => s.enabled))
        {
            s.time += s.speed * Time.deltaTime;
            if (s.time >= s.length || s.time <= 0f && s.speed < 0f)
            {
                s.time = Mathf.Clamp(s.time, 0f, s.length);
                s.enabled = false;
            }
        }
    }
}
