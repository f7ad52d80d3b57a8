namespace Renrazo.Utilities
{
    /// <summary>
    /// The result of a call: an element on success, an error otherwise (a null error is still one).
    /// </summary>
    public class Outcome<T, E>
    {
        public Outcome(T element)
        {
            Event = OutcomeEvents.success;
            Element = element;
        }

        public Outcome(E error)
        {
            Event = OutcomeEvents.error;
            Error = error;
        }

        public OutcomeEvents Event { get; }

        public T Element { get; }

        public E Error { get; }
    }
}
