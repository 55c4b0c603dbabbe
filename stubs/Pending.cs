// Stand-in for the SDK's native core: native functions that public members reach and that no issue has
// made work yet, grouped by the issue that makes them work.
using System;

// Pages, page labels, rotation, saving, undo state; Dictionary and Array

// Passwords, permissions, signatures

// JavaScript, posted events, interactive state

// Outline, actions, action sequences

// Annotations, file specifications, focus

// Forms, form fields, rich text styles

// Widget annotations

// Name dictionary, optional content

// Layout, page text, rendering, XPS
