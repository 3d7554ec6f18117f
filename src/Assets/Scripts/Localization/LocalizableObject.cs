/*
 * Base component that registers with LocalController on Start and unregisters on destroy;
 * subclasses override on_data_update to refresh.
 */
using UnityEngine;

public class LocalizableObject : MonoBehaviour, ILocalizable {

    void Start() {
        LocalController.add_object(this);
    }
    private void OnDestroy() {
        LocalController.remove_object(this);
    }
    public virtual void on_data_update() {
       
    }
}
