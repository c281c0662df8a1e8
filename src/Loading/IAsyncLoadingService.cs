/*
 * Loading queue that accepts actions and enumerators. SetLoading and SetDone switch its status,
 * and LoadAll returns a UniTask.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;

namespace RALVALOR.Game.Loading {
    public interface IAsyncLoadingService {
        void SetLoading();
        void SetDone();
    
        void Enqueue(Action action);
        void Enqueue(IEnumerator enumerator);
    
        UniTask LoadAll();
    }
}
