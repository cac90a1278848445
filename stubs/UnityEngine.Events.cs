// Stand-in for Unity's events: a list of listeners and its call.
namespace UnityEngine.Events;

public delegate void UnityAction<T0>(T0 arg0);

public class UnityEvent<T0> {
    private UnityAction<T0> calls;

    public void AddListener(UnityAction<T0> call) => calls += call;

    public void Invoke(T0 arg0) => calls?.Invoke(arg0);
}
