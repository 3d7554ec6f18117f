/*
 * Holds one value in a class instance, so every holder of the same Warper sees a change to value.
 */
namespace Localization {
    public class Warper<T> {
        public T value;
        public Warper(T _value) {
            value = _value;
        }
    }
}
