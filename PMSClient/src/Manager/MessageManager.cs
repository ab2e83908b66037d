/*
 * A single shared queue of UI text messages. Any thread can enqueue, a reader drains the messages
 * in arrival order, and every access locks on the queue itself.
 */
using System;
using System.Collections.Generic;

namespace PMS.Client.Manager
{
    /// <summary>
    /// 界面消息队列：各服务线程加入消息，主界面定时取出显示
    /// </summary>
    public class MessageManager
    {
        private static MessageManager messageManager = new MessageManager();
        private Queue<string> messages = new Queue<string>();

        private MessageManager()
        {
        }

        public static MessageManager GetInstance()
        {
            return messageManager;
        }

        public void AddMessage(string message)
        {
            lock (messages)
            {
                messages.Enqueue(message);
            }
        }

        public bool HasMoreMessage()
        {
            lock (messages)
            {
                return messages.Count > 0;
            }
        }

        public string GetMessage()
        {
            lock (messages)
            {
                // Returns an empty string instead of throwing on an empty queue, which covers a
                // caller that checked HasMoreMessage before another thread took the last message.
                return messages.Count > 0 ? messages.Dequeue() : "";
            }
        }
    }
}
