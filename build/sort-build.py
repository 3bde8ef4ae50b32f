#!/usr/bin/env python3
"""Rebuilds the designer library and moves files between "built" and "not yet built" until the build is clean.

Usage (from the project's root): build/sort-build.py [--keep]
  The errors of every round are kept in build/FenviDor/obj/sort-build-errors.txt (round 2 holds the C# errors
  of nearly every file; round 1 those of the XAML pages).
  Starts from every file in the build (or, with --keep, from the current NotYetBuilt.props), builds,
  moves each file that the compiler reports an error in (a .xaml with its .xaml.cs, and back) into
  build/FenviDor/NotYetBuilt.props, and repeats until the build is clean. The list stays sorted.
"""
import os, re, subprocess, sys

ROOT = os.path.abspath(os.path.join(os.path.dirname(__file__), ".."))
PROJ = os.path.join(ROOT, "build", "FenviDor", "FenviDor.csproj")
LIST = os.path.join(ROOT, "build", "FenviDor", "NotYetBuilt.props")
ERR = re.compile(r"^[ \t]*(?P<path>/[^(\n]+?)\((?P<line>\d+),\d+\): error (?P<code>\w+):", re.M)
ERRLOG = os.path.join(ROOT, "build", "FenviDor", "obj", "sort-build-errors.txt")
ENTRY = re.compile(r'<(?:Compile|Page) Remove="\$\(Root\)(?P<path>[^"]+)" />')


def read_list():
    with open(LIST) as f:
        return set(ENTRY.findall(f.read()))


def write_list(paths):
    lines = ["<Project>",
             "  <!-- Files that do not compile yet; build/sort-build.py keeps this list. One file a line, sorted. -->",
             "  <ItemGroup>"]
    for p in sorted(paths):
        kind = "Page" if p.endswith(".xaml") else "Compile"
        lines.append(f'    <{kind} Remove="$(Root){p}" />')
    lines += ["  </ItemGroup>", "</Project>", ""]
    with open(LIST, "w") as f:
        f.write("\n".join(lines))


def partners(rel):
    """A .xaml and its .xaml.cs move together."""
    out = {rel}
    if rel.endswith(".xaml.cs"):
        x = rel[:-3]
        if os.path.exists(os.path.join(ROOT, x)):
            out.add(x)
    elif rel.endswith(".xaml"):
        if os.path.exists(os.path.join(ROOT, rel + ".cs")):
            out.add(rel + ".cs")
    return out


def source_of(path):
    """Maps a reported path (source or generated .g.cs) to a source file relative to ROOT, or None."""
    path = os.path.normpath(path)
    if path.startswith(ROOT + os.sep) and "/obj/" not in path:
        return os.path.relpath(path, ROOT)
    m = re.search(r"/obj/.*?/net48/(.*)\.g(?:\.i)?\.cs$", path)
    if m:
        # generated code of a XAML page: find the page
        stem = m.group(1)
        for cand in (stem + ".xaml",):
            full = os.path.normpath(os.path.join(ROOT, "build", "FenviDor", cand))
            if os.path.exists(full):
                return os.path.relpath(full, ROOT)
        # pages outside the project folder land under their file name only
        name = os.path.basename(stem) + ".xaml"
        hits = [h for h in PAGES if os.path.basename(h) == name]
        if len(hits) == 1:
            return hits[0]
        return hits
    return None


PAGES = []


def build():
    r = subprocess.run(["dotnet", "build", PROJ, "-nologo", "-v:q", "-clp:NoSummary", "-p:WarningLevel=0"],
                       capture_output=True, text=True)
    return r.returncode, r.stdout + r.stderr


def main():
    global PAGES
    for d, _, fs in os.walk(ROOT):
        if "/.git" in d or "/obj" in d or "/bin" in d:
            continue
        PAGES += [os.path.relpath(os.path.join(d, f), ROOT) for f in fs if f.endswith(".xaml")]
    out = read_list() if "--keep" in sys.argv else set()
    round_ = 0
    while True:
        round_ += 1
        write_list(out)
        rc, log = build()
        with open(ERRLOG, "a" if round_ > 1 else "w") as f:
            f.write(f"# round {round_}\n")
            f.writelines(m.group(0) + "\n" for m in re.finditer(r"^.*: error .*$", log, re.M))
        bad = set()
        unmapped = []
        for m in ERR.finditer(log):
            src = source_of(m.group("path"))
            if isinstance(src, list):
                for s in src:
                    bad |= partners(s)
            elif src:
                bad |= partners(src)
            else:
                unmapped.append(m.group(0))
        print(f"round {round_}: {len(out)} out, {len(bad - out)} more with errors", flush=True)
        if rc == 0:
            break
        if not bad - out:
            print(log[-4000:])
            print("errors that name no source file:", *unmapped[:20], sep="\n")
            sys.exit(1)
        out |= bad
    write_list(out)
    print(f"clean: {len(out)} files not yet built")


if __name__ == "__main__":
    main()
