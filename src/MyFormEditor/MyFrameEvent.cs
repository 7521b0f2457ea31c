/*
 * Record of an event tied to one frame: the frame it fires on, its own id, the id of the event to
 * jump to, and a stop flag. Only the end flag can change after construction.
 */
using bririlin.unity.ui;

namespace MyFormEditor
{
    public class MyFrameEvent
    {
        private int frameId_;
        private bool isStop_;
        private int eventId_;
        private int gotoEventId_;
        private bool isEnd_;

        public MyFrameEvent(int frameId, int eventId,int gotoEventId, bool isStop,bool isEnd = false)
		{
			frameId_ = frameId;
			eventId_ = eventId;
			gotoEventId_ = gotoEventId;
            isStop_ = isStop;
            isEnd_ = isEnd;
        }
        public int frameId
        {
            get { return frameId_; }
        }
        public int eventId
        {
            get { return eventId_; }
        }
        public int gotoEventId
        {
            get { return gotoEventId_; }
        }
        public bool isStop
        {
            get { return isStop_; }
        }
        public bool IsEnd
        {
            get { return isEnd_; }
            set { isEnd_ = value; }
        }
    }
}
