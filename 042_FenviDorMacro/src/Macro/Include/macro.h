/* The macro header (..\Macro\Include\macro.h): MacroCompiler passes this folder to the compiler (-I) and puts
   #include "macro.h" before each macro's source. A macro reads and writes addresses through its aliases (@name@),
   which the compiler declares as volatile variables; this header adds the C library functions that
   ..\Config\InputHelper.cfg offers. */
#ifndef MACRO_H
#define MACRO_H

#include <string.h>
#include <math.h>

#endif
