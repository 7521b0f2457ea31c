/*
 * Holds a state id with a frame counter and a one-shot init flag: each Set zeroes the counter and
 * re-arms the flag, IsInit reports true once after that, and Wait counts calls.
 */
using System;

namespace MyFormEditor
{
  public class State<T> where T : struct
  {
    private bool initFlag_;
    private T id_;
    public int counter_;
    public int counterMax_;

    public State()
    {
      initFlag_ = true;
    }

    public State(T id)
    {
      Set(id);
    }

    public void Set(T id)
    {
      id_ = id;
      counter_ = 0;
      initFlag_ = true;
    }

    public void Set()
    {
      counter_ = 0;
      initFlag_ = true;
    }

    public bool Wait(int waitFrame)
    {
      // Right after a Set, Wait(3) returns false, false, then true, and keeps returning true after
      // that.
      if (++counter_ >= waitFrame) return true;
      return false;
    }

    public T Get()
    {
      return id_;
    }

    // 初めて来る時はtrue
    public bool IsInit(bool changeFlag = true)
    {
      bool rc = initFlag_;
      // Passing false only reads the flag without clearing it.
      if (changeFlag) initFlag_ = false;
      return rc;
    }

    public void SaveOrLoad(IDisposable stream)
    {
      MyFormEditor.SaveOrLoad.Set(stream, ref id_);
      MyFormEditor.SaveOrLoad.Set(stream, ref initFlag_);
      MyFormEditor.SaveOrLoad.Set(stream, ref counter_);
      MyFormEditor.SaveOrLoad.Set(stream, ref counterMax_);
    }
  }
}
