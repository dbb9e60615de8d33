/*
 * Declares one callback method that takes a ModelChangeInfo argument.
 */
using RallaVik;
using VelteLix;

namespace VelteLix.Util
{
  public interface ModelChangedHandler
  {

    void HandleModelChangeOnServer(ModelChangeInfo modelChangeInfo);
  }
}
