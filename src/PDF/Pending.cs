// Own members that the first commit calls and that no issue has made work yet, grouped by the issue that
// makes them work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

// Pages, page labels, rotation, saving, undo state; Dictionary and Array

// Passwords, permissions, signatures

// JavaScript, posted events, interactive state

// Outline, actions, action sequences

// Annotations, file specifications, focus

// Forms, form fields, rich text styles

// Name dictionary, optional content, updates, XFA, page import

// Layout, page text, rendering, XPS, fonts
