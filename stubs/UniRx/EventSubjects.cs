// Stand-in for UniRx (the event subjects of its reactive collections): made on the first subscription, completed on dispose; see README.md.
using System;
using System.Reactive.Linq;
using RxSubject = System.Reactive.Subjects;

namespace UniRx
{
    internal static class EventSubjects
    {
        public static IObservable<TEvent> Observe<TEvent>(ref RxSubject.Subject<TEvent> subject, bool isDisposed)
        {
            if (isDisposed) return System.Reactive.Linq.Observable.Empty<TEvent>();
            subject ??= new RxSubject.Subject<TEvent>();
            return subject.AsObservable();
        }

        public static void Complete<TEvent>(ref RxSubject.Subject<TEvent> subject)
        {
            subject?.OnCompleted();
            subject?.Dispose();
            subject = null;
        }
    }
}
