using System;
using System.Threading;
using System.Collections.Generic;

namespace Assets.Scripts.Core
{
    // Бесконечная очередь результатов какого-то типа с поточной блокировкой Dequeue
    // Потоки, для работы с очередью создаются в клиентском коде. Блокировщики реализованы через Monitor
    // Функция Dequeue приостанавливает поток, если очередь пуста
    // например для обработки события сокета, получения коллекции сообщений
    internal sealed class BlockingQueue<T> : IDisposable
    {
        // Объект-блокировщик для поточно-безопасной работы с очередью
        private readonly object m_lock = new object();

        // внутренняя структура данных, очередь
        private readonly Queue<T> m_queue = new Queue<T>();

        // Флаг того, что очередь сообщений больше не используется, для корректного завершения потоков
        private bool isStopped = false;

        // Добавляет в очередь результат
        public void Enqueue(T item)
        {
            Monitor.Enter(m_lock);
            m_queue.Enqueue(item);
            // Wakes all waiters. Each one rechecks Count in its loop, so only threads that find an
            // item dequeue it.
            Monitor.PulseAll(m_lock);
            Monitor.Exit(m_lock);
        }

        // возвращает результат из очереди 
        // Если очередь пуста, работа Потока(в котором метод вызывается) приостанавливается
        public T Dequeue()
        {
            Monitor.Enter(m_lock);
            // The loop guards against spurious wakeups and against another thread taking the item
            // first.
            while ((m_queue.Count == 0) && !isStopped)
            {
                Monitor.Wait(m_lock);
            }
            // Once stopped, every caller gets default(T), even if items remain in the queue.
            T item = isStopped ? default(T) : m_queue.Dequeue();
            Monitor.Exit(m_lock);

            return item;
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~BlockingQueue()
        {
            // Финалайзер нужен, так как метод Dispose может не вызваться
            Dispose(false);
        }

        private void Dispose(bool isDisposing)
        {
            //  остановить все потоки 
            isStopped = true;
            // Pulsing under the lock releases threads blocked in Dequeue, so they can see
            // isStopped and return.
            Monitor.Enter(m_lock);
            Monitor.PulseAll(m_lock);
            Monitor.Exit(m_lock);
        }

        #endregion
    } // class
}
